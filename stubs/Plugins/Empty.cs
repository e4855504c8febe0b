// Stand-in for the DOTween and SimpleJSON packages: the game imports their namespaces but uses nothing from them.
// A namespace exists in C# only with a type in it, hence one internal placeholder each.
namespace DG.Tweening { internal class Placeholder { } }
namespace SimpleJSON { internal class Placeholder { } }
