/*
 * Property attribute holding a fixed name string and a writable dirty flag that starts false.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        public bool dirty = false;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }
}
