// Stand-in for Unity's post-processing stack (UnityEngine.PostProcessing): the profile asset with
// the effects the scripts switch; nothing is rendered. Not Unity's code.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingModel
    {
        public bool enabled = true;
    }

    public class MotionBlurModel : PostProcessingModel
    {
        public struct Settings
        {
            public float frameBlending;
        }

        public Settings settings;
    }

    public class PostProcessingProfile : Object
    {
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public PostProcessingModel ambientOcclusion = new PostProcessingModel();
        public PostProcessingModel depthOfField = new PostProcessingModel();
        public PostProcessingModel antialiasing = new PostProcessingModel();
        public PostProcessingModel colorGrading = new PostProcessingModel();
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
