/*
 * Toggles four effects of a post-processing profile and shows each one's on or off state in a text
 * label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class GraphicsMenuManager : MonoBehaviour
{
	/// <summary>
	/// Slots 0 to 3 must hold the grain, vignette, chromatic aberration and bloom labels, in that
	/// order.
	/// </summary>
	public List<Text> text = new List<Text>();
	// The posterprocessing profile.
	public PostProcessingProfile profile;
	private void Start()
	{
		// Setting the text, and intializing it.
		text[0].text = "GRAIN: " + profile.grain.enabled;
		text[1].text = "VIGNETTE: " + profile.vignette.enabled;
		text[2].text = "CHROMATIC ABERRATION: " + profile.chromaticAberration.enabled;
		text[3].text = "BLOOM: " + profile.bloom.enabled;
	}

	/// <summary>
	/// graphic must match one of the four lowercase names exactly, and any other string changes
	/// nothing. Labels read like "GRAIN: True", from the bool's text.
	/// </summary>
	public void ChangeValue(string graphic)
	{
		// Turning on or off the specified graphic, and udating the text.
		if (graphic == "grain")
		{
			profile.grain.enabled = !profile.grain.enabled;
			text[0].text = "GRAIN: " + profile.grain.enabled;
		}
		else if (graphic == "vignette")
		{
			profile.vignette.enabled = !profile.vignette.enabled;
			text[1].text = "VIGNETTE: " + profile.vignette.enabled;
		}
		else if (graphic == "chromatic aberration")
		{
			profile.chromaticAberration.enabled = !profile.chromaticAberration.enabled;
			text[2].text = "CHROMATIC ABERRATION: " + profile.chromaticAberration.enabled;
		}
		else if (graphic == "bloom")
		{
			profile.bloom.enabled = !profile.bloom.enabled;
			text[3].text = "BLOOM: " + profile.bloom.enabled;
		}
	}
}
