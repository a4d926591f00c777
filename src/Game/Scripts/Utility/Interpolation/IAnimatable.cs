/*
 * Contract for anything driven with a float t and a float delta.
 */
namespace Game.Scripts.Utility.Interpolation
{
    public interface IAnimatable
    {
        void Animate(float t, float delta);
    }
}
