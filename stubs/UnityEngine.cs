// Stand-in for the game's engine (UnityEngine): the vector by which the menu places its controls.
namespace UnityEngine
{
    public struct Vector2
    {
        public Vector2(float x, float y)
        {
        }
    }
}
