// Stand-in for UnityEngine's QualitySettings (the quality level) and RenderSettings (the ambient light): values kept, nothing drawn.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = index;
        }

        internal static void EngineReset()
        {
            level = 0;
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

        internal static void EngineReset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }
}
