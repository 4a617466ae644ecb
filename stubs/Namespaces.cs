// Namespaces the scripts import but never use a type from (SmartLocalization, ProgressBar, A* Pathfinding,
// TouchScript's ts.device, ControllerTypes, Rewired.ControllerExtensions). A namespace only reaches another
// assembly through a type, so each holds one internal marker.
namespace SmartLocalization { internal static class Marker { } }
namespace ProgressBar { internal static class Marker { } }
namespace Pathfinding { internal static class Marker { } }
namespace ts.device { internal static class Marker { } }
namespace ControllerTypes { internal static class Marker { } }
namespace Rewired.ControllerExtensions { internal static class Marker { } }
