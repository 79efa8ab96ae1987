// Stand-in for Unity's engine (UnityEngine.dll): not Unity, only what the game's scripts call.
namespace UnityEngine { }
