using PrimeTween;
using UnityEngine;

public class OutlineShaderDriver : MonoBehaviour
{
    private Material material;
    private MaterialPropertyBlock propertyBlock;
    private SkinnedMeshRenderer skinnedMeshRenderer;
    private Tween tween;

    private float tweenDuration = 0.1f;
    
    private static readonly int OutlineVisibility = Shader.PropertyToID("_OutlineVisibility");

    private void Awake()
    {
        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        propertyBlock = new MaterialPropertyBlock();

        // Requires at least two materials on the renderer, otherwise this index throws.
        material = skinnedMeshRenderer.materials[1];
    }

    public void ChangeOutlineShader(float targetValue)
    {
        // A fade still running is stopped first, so only the latest call writes the outline. The
        // fade is skipped when the outline is already at the target, so repeated calls start no
        // new tween.
        tween.Stop();
        if (Mathf.Approximately(propertyBlock.GetFloat(OutlineVisibility), targetValue))
        {
            return;
        }

        tween = Tween.Custom(
            propertyBlock.GetFloat(OutlineVisibility),
            targetValue,
            tweenDuration, 
            (value) =>
            {
                propertyBlock.SetFloat(OutlineVisibility, value);
                // Applied only to material slot 1, the outline slot, leaving the base material
                // untouched.
                skinnedMeshRenderer.SetPropertyBlock(propertyBlock, 1); 
            },
            Ease.Linear
        );
    }
}
