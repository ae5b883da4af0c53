/// <summary>
/// Every kind of object the pool holds. The monsters come after the first two values, so
/// (int)type - 2 indexes the per-monster death counts; the coin comes last.
/// </summary>
public enum TypeOfPooledObject
{
    player,
    touchToken,
    asteroid,
    jumper,
    laserDude,
    rocket,
    smashDude,
    UFO,
    coin
}
