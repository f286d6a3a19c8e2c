// Stand-ins for two libraries that src/ imports but never uses (a waypoint system and a fixed-point
// math library): empty namespaces.
namespace SWS { }

namespace FixMath.NET { }
