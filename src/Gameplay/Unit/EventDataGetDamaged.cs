namespace Gameplay.Unit
{
    /// <summary>A hit a unit took: the damage, how the bullet hit, and whether it was blocked.</summary>
    public class EventDataGetDamaged
    {
        public int damage;
        public Gameplay.Bullet.EBulletHitType hitType;
        public bool isBlocked;
    }
}
