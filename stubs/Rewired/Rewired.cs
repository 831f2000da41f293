// Stand-in for Rewired: the controller template interfaces that the game's copy of IFlightPedals.cs extends.
namespace Rewired
{
    public interface IControllerTemplate { }
    public interface IControllerTemplateAxis { }
}
