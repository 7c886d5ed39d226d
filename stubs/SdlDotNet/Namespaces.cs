// Stands in for SdlDotNet (served by no registry here): src/ names these namespaces in using
// lines and calls nothing in them, so each holds only this marker, without which a using line
// of a referenced assembly does not compile.
namespace SdlDotNet.Graphics.Primitives { internal static class NamespaceMarker { } }
namespace SdlDotNet.Graphics.Sprites { internal static class NamespaceMarker { } }
namespace SdlDotNet.Audio { internal static class NamespaceMarker { } }
