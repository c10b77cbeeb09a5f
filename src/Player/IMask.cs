namespace Player
{
    public interface IMask
    {
        string Name { get; }
        PlayerSkillWrapper Skill { get; }
        PlayerSkillWrapper Ultimate { get; }
    }
}
