using UnityEngine;
using UnityUtils;

public class MaskSwapperPlayer : Singleton<MaskSwapperPlayer>
{
    [SerializeField] private GameObject HealMaskObject;
    [SerializeField] private GameObject AttackerMaskObject;
    [SerializeField] private GameObject AssassinMaskObject;
    [SerializeField] private GameObject TankMaskObject;
    
    private GameObject currentMask;

    /// <summary>
    /// Only one mask is kept alive; each call destroys the previous one before spawning the next.
    /// </summary>
    public void SwapMask(MaskType maskType)
    {
        // 1. Remove the previous mask (if one exists)
        if (currentMask != null)
        {
            // Cleared here so a failed lookup below leaves no mask rather than a destroyed
            // reference.
            Destroy(currentMask);
            currentMask = null;
        }

        // 2. Find the prefab to instantiate based on the enum
        GameObject maskPrefabToSpawn = null;

        // An enum value with no case leaves the prefab null and is reported by the check below.
        switch (maskType)
        {
            case MaskType.HealMask: 
                maskPrefabToSpawn = HealMaskObject; 
                break;
            case MaskType.AttackerMask: 
                maskPrefabToSpawn = AttackerMaskObject; 
                break;
            case MaskType.AssassinMask: 
                maskPrefabToSpawn = AssassinMaskObject; 
                break;
            case MaskType.TankMask: 
                maskPrefabToSpawn = TankMaskObject; 
                break;
        }

        // 3. Safety Check: Ensure the prefab exists in the Inspector
        if (maskPrefabToSpawn == null)
        {
            Debug.LogError($"{maskType} prefab reference is missing.", this);
            return;
        }

        // 4. Spawn the new mask
        // We pass 'transform' as the parent so it snaps to the player's head
        currentMask = Instantiate(maskPrefabToSpawn, transform);
        
        // 5. Reset transform (optional, but good practice to ensure it sits perfectly on the head)
        currentMask.transform.localPosition = Vector3.zero;
        currentMask.transform.localRotation = Quaternion.identity;
        // The scale of 20 is set on top of the parent's scale, so changing the player's scale
        // changes the mask's size too.
        currentMask.transform.localScale = Vector3.one*20f;
        // Forced active so a prefab saved as inactive still shows once spawned.
        currentMask.SetActive(true);

        Debug.Log($"Swapped to mask: {maskType}");
    }
}
