// A PvP defence formation is the layout the server keeps for a player: the saved Clt_G_SetDefenceTeamForPvp.
global using DefenseTeam = NORSANIX.Clt_G_SetDefenceTeamForPvp;
