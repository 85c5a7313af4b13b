/*
 * An empty public class with only a parameterless constructor.
 */
namespace MacFormsManager
{
    public class MyClass
    {
        public MyClass()
        {
        }
    }
}
