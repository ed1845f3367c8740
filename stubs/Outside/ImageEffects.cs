// Stand-in for UnitySampleAssets' ColorCorrectionCurves: a component that keeps its saturation.
namespace UnitySampleAssets.ImageEffects
{
    public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
    {
        public float saturation = 1.0f;
    }
}
