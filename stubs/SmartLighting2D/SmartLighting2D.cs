// Stand-in for FunkyCode Smart Lighting 2D: the collision record passed to its CollisionEvent2D delegate.
namespace FunkyCode
{
    public struct LightCollision2D { }
}
