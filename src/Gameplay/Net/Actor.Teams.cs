namespace Gameplay.Net
{
    public sealed partial class ActorPvp
    {
        /// <summary>The defence team the server saved (G_Clt_ActorPvp's Datas).</summary>
        public DefenseTeam DefenceTeam = new DefenseTeam();

        public uint CommanderID => DefenceTeam.Commander;
    }
}
