/*
 * Lists the four kinds of action that a module request can ask for.
 */
namespace Gameplay
{
    public enum ModuleActionRequestType
    {
        LoadModule,
        ReloadModule,
        UnloadModule,
        AddModule
    } // enum ModuleActionRequestType
}
