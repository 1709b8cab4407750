// Stand-in for the Unity engine's UnityAction, written from what the game's scripts call.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
