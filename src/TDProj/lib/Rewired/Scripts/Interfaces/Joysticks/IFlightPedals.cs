using UnityEngine;

namespace Rewired {
    /// <summary>
	/// Flight pedals joystick template interface.
	/// </summary>
	public interface IFlightPedalsTemplate : IControllerTemplate {

        /// <summary>
        /// Left Pedal axis.
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right Pedal axis.
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide axis.
        /// </summary>
        IControllerTemplateAxis slide { get; }
    }
}
