/// <summary>
/// Hit contract: Fireball calls GetHit on any collider that implements it.
/// </summary>
public interface IHittable
{
    void GetHit();
}
