namespace Gameplay
{
    public enum ModuleActionRequestType
    {
        LoadModule,
        ReloadModule,
        UnloadModule
    } // enum ModuleActionRequestType
}
