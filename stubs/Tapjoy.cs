// Stand-in for the Tapjoy SDK, which can't be had here: the scripts call nothing of it, so only the
// namespaces that they name with `using` are declared.
namespace Tapjoy { class Sdk { } }
namespace TapjoyUnity { class Sdk { } }
namespace TapjoyUnity.Internal { class Sdk { } }
