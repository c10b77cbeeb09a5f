public enum MaskType
{
    HealMask,
    AttackerMask,
    AssassinMask,
    TankMask
}
