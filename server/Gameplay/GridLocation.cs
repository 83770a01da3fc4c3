namespace Gameplay
{
    ///<summary>
    ///Defines the location within a grid-handler, on a per level basis.
    /// Handed out by ObjectDatabase, so that objects internal to the Gameplay system (aka, portals) do not need to look up their
    /// position in the object database.
    ///</summary>
    internal struct GridLocation
    {
        public uint x, y;
    }
} //namespace Gameplay
