namespace Commons
{
    /// <summary>
    /// Hit is the attacks' own effect, the default of their serialized vfxType.
    /// </summary>
    public enum VFXType
    {
        Hit,
        HealWindup,
        HealBurst
    }
}
