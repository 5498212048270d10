/*
 * AbstractValue subclass that implements IValue through a float Get and Set pair, and adds a
 * public string field.
 */
using Calnevia.Core;

namespace Calnevia
{
    public class TestValue : AbstractValue, IValue
    {
        public string a;

        public float Get()
        {
            return 0f;
        }

        public void Set(float value)
        {
        }
    }
} // namespace Calnevia
