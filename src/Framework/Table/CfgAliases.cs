// Config modules that files name relative to `using cfg;` (e.g. ActorCfg.AttributeType): a
// using directive imports types, not namespaces, so the module gets a global alias.
global using ActorCfg = cfg.ActorCfg;
global using CharacterCfg = cfg.CharacterCfg;
