// Stand-in placeholder: the stubs project is filled library by library (see README).
namespace Stubs { internal static class Placeholder { } }
