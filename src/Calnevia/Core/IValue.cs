/*
 * Declares a float value read with Get and written with Set.
 */
namespace Calnevia.Core
{
    public interface IValue
    {
        float Get();
        void Set(float value);
    }
}
