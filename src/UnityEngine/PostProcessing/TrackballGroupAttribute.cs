/*
 * Property attribute with no data; only its presence on a field counts.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
    }
}
