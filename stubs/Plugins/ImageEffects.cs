// Stand-in for Unity's standard-asset image effects (and the BokehDirt effect): plain camera components that keep
// the settings the game gives them; nothing is rendered.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
	public Color sunColor = Color.white;
	public float sunShaftIntensity = 1.15f;
}

public class Vignetting : MonoBehaviour
{
}

public class BloomAndLensFlares : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
}

public class ContrastEnhance : MonoBehaviour
{
}

public class Fisheye : MonoBehaviour
{
}

public class TiltShiftHdr : MonoBehaviour
{
}

public class BokehDirt : MonoBehaviour
{
	public static float Light_RotZ_For_Bokeh;
}
