/*
 * Applies the saved quality level when the player has picked one, then turns off post-processing
 * effects by level. Below level 3, motion blur, ambient occlusion and depth of field are off.
 * Below level 2, antialiasing and colour grading are off too.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class QualityManager : MonoBehaviour
{
	[SerializeField] private PostProcessingProfile postProcessingProfile;

	
	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.GetInt("CustomQuality") == 1) {
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityLevel"), true);
		}
		
		int qualityLevel = QualitySettings.GetQualityLevel();

		if (qualityLevel < 3) {
			postProcessingProfile.motionBlur.enabled = false;
			postProcessingProfile.ambientOcclusion.enabled = false;
			postProcessingProfile.depthOfField.enabled = false;
		}
		
		if (qualityLevel < 2) {
			postProcessingProfile.antialiasing.enabled = false;
			postProcessingProfile.colorGrading.enabled = false;
		}
	}
}
