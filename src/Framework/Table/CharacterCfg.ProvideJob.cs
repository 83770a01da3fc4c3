namespace cfg.CharacterCfg
{
    /// <summary>The job a character takes in a team (the values of Ejob); None has no icon of its own.</summary>
    public enum ProvideJob { None = Ejob.None, Player = Ejob.Player, Monster = Ejob.Monster, Scout = Ejob.Scout }
}
