/*
 * Loads an artwork code onto target1test and checks the UVMaker of its painting. The checks cover
 * scale in feet, the UV layout, the front material for each finish, and the borders, floaters and
 * back used for frames. The material names show the finish follows the code: 12345 a print, 23456
 * canvas, 34567 aluminium and 45678 acrylic. FrameScript buttons switch the frame, and SizeScript
 * buttons or a pinch switch among the offered sizes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 6 and 7: finishes, frames and sizes of the painting on "target1test".</summary>
public class PaintingTests : AppTest
{
	UVMaker Load(string code)
	{
		Launch();
		Launch();
		EnterCode(code);
		return app.Find("target1test").transform.GetChild(0).GetComponent<UVMaker>();
	}

	static string Material(Transform part)
	{
		return part.GetComponent<MeshRenderer>().sharedMaterial.name;
	}

	static void Near(float expected, float actual)
	{
		// Compares to three decimal places, since scales are float quotients such as 16 / 12.
		Assert.Equal(expected, actual, 3);
	}

	[Fact]
	public void PrintShowsThePictureOnTheFrontInABlackFrame()
	{
		UVMaker uvMaker = Load("12345");
		Vector3 scale = uvMaker.transform.localScale;
		// For the 16" x 24" print, x is 16 / 12 = 1.3333 and z is 24 / 12 = 2, while y is 0.1 / 12
		// / 2.
		Near(1.3333f, scale.x);
		Near(0.1f / 12 / 2, scale.y);
		Near(2, scale.z);
		Vector2[] uv = uvMaker.GetComponent<MeshFilter>().mesh.uv;
		// The picture fills the front face: uv[4] is its top-left corner and uv[9] its
		// bottom-right, while uv[10], off the front, gets (0, 0).
		Assert.Equal(new Vector2(0, 1).ToString(), uv[4].ToString());
		Assert.Equal(new Vector2(1, 0).ToString(), uv[9].ToString());
		Assert.Equal(Vector2.zero.ToString(), uv[10].ToString());
		Assert.Equal("Paper (Instance)", uvMaker.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.Same(uvMaker.targetTexture, uvMaker.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
		// Borders 2" wide on a 24" high picture.
		Assert.Equal("Black", Material(uvMaker.borders[2]));
		// 2 / 24 halved is 0.0417, and borders[0] sits at -(0.5 + 0.0417 / 2) = -0.5208. Along x,
		// 0.5 + 2 / 16 / 4 gives 0.5313.
		Near(0.0417f, uvMaker.borders[0].localScale.z);
		Near(-0.5208f, uvMaker.borders[0].localPosition.z);
		Near(0.5313f, uvMaker.borders[2].localPosition.x);
		// A print has no back piece, so the back is scaled to zero.
		Assert.Equal(Vector3.zero.ToString(), uvMaker.back.localScale.ToString());

		// A print with no frame lies almost flat.
		Do("Frame FrameScript.SetNoFrame");
		Near(0.01f / 12 / 2, uvMaker.transform.localScale.y);
		Assert.Equal("White", Material(uvMaker.borders[0]));
	}

	[Fact]
	public void CanvasWrapsThePictureAndTakesItsDepthFromTheSizeName()
	{
		UVMaker uvMaker = Load("23456");
		Vector2[] uv = uvMaker.GetComponent<MeshFilter>().mesh.uv;
		// On a canvas the front starts 0.0625 / 1.125 = 0.0556 in from each side of the texture,
		// leaving that margin for the wrapped edges.
		float u = 0.0625f / (0.125f + 1);
		Near(u, uv[0].x);
		Near(1 - u, uv[1].x);
		Assert.Equal(Vector2.zero.ToString(), uv[12].ToString());
		// The 0.75 thickness comes from the size name. It gives a y scale of 0.75 / 12 / 2, and no
		// borders are shown.
		Assert.Equal(0.75f, uvMaker.canvasThickness);
		Near(0.75f / 12 / 2, uvMaker.transform.localScale.y);
		Assert.Equal(Vector3.zero.ToString(), uvMaker.borders[0].localScale.ToString());

		Do("Frame FrameScript.SetWhiteFrame");
		// A white floating frame lifts the painting by 0.15. The floaters span 1.75 in y, with
		// floaters[1] at -0.375, half the canvas thickness down.
		Near(0.15f, uvMaker.transform.localPosition.y);
		Assert.Equal("White", Material(uvMaker.floaters[3]));
		Assert.Equal("White", Material(uvMaker.back));
		Near(1.75f, uvMaker.floaters[0].localScale.y);
		Near(-0.375f, uvMaker.floaters[1].localPosition.y);
		Do("Frame FrameScript.SetBlackFrame");
		Assert.Equal("Black", Material(uvMaker.floaters[0]));
		Do("Frame FrameScript.SetNoFrame");
		// With no frame the painting drops back to 0 and the floaters scale to zero.
		Near(0, uvMaker.transform.localPosition.y);
		Assert.Equal(Vector3.zero.ToString(), uvMaker.floaters[0].localScale.ToString());
	}

	[Fact]
	public void AcrylicAndAluminiumEdgesTakeTheirSideMaterials()
	{
		// Acrylic after canvas.
		UVMaker uvMaker = Load("23456");
		EnterCode("45678");
		// Loading another code on the same target re-dresses the same UVMaker, so the reference
		// taken for the canvas stays in use.
		Assert.Equal("Acrylic (Instance)", uvMaker.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.Equal("AcrylicSide", Material(uvMaker.borders[1]));
		Assert.Equal(0, uvMaker.borders[1].localPosition.y);
		// The whole picture on the front face.
		Vector2[] uv = uvMaker.GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal("(0, 1) (1, 1) (0, 0) (1, 0)", uv[4] + " " + uv[5] + " " + uv[8] + " " + uv[9]);

		EnterCode("34567");
		Assert.Equal("Aluminium (Instance)", uvMaker.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.Equal("AluminiumSide", Material(uvMaker.borders[0]));
		// A black frame recolours only the floaters, and the aluminium side material stays on the
		// borders.
		Do("Frame FrameScript.SetBlackFrame");
		Assert.Equal("Black", Material(uvMaker.floaters[0]));
		Assert.Equal("AluminiumSide", Material(uvMaker.borders[0]));
	}

	[Fact]
	public void SizeButtonsStepFromTheSizeShown()
	{
		UVMaker uvMaker = Load("12345");
		Text label = Get<Text>("SizeLabel");
		// From 16" x 24", bigger goes to 24" x 36" with scale 36 / 12 = 3, and a second bigger
		// stays at that largest size.
		Do("Size SizeScript.SetBigger");
		Assert.Equal("24\" x 36\"", label.text);
		Near(3, uvMaker.scale);
		Do("Size SizeScript.SetBigger");
		Assert.Equal("24\" x 36\"", label.text);
		// Two smaller steps reach 12" x 18", scale 18 / 12 = 1.5, and a third stays there.
		Do("Size SizeScript.SetSmaller", "Size SizeScript.SetSmaller");
		Assert.Equal("12\" x 18\"", label.text);
		Near(1.5f, uvMaker.scale);
		Do("Size SizeScript.SetSmaller");
		Assert.Equal("12\" x 18\"", label.text);
	}

	[Fact]
	public void FirstSmallerStepGoesBelowTheStartSize()
	{
		Load("12345");
		Do("Size SizeScript.SetSmaller");
		Assert.Equal("12\" x 18\"", Get<Text>("SizeLabel").text);
	}

	[Fact]
	public void PinchEasesToTheNearestOfferedHeight()
	{
		UVMaker uvMaker = Load("12345");
		Do("pinch 1.2");
		Assert.Equal("24\" x 36\"", Get<Text>("SizeLabel").text);
		Near(3, uvMaker.scale);
		// 0.8 of 3 is 2.4, which is nearer 2 than 3, so the size eases to 16" x 24".
		Do("pinch 0.8");
		Assert.Equal("16\" x 24\"", Get<Text>("SizeLabel").text);
		Near(2, uvMaker.scale);

		// Past the largest size the pinch holds there, and that size is the one chosen.
		Do("pinch 2");
		Assert.Equal("24\" x 36\"", Get<Text>("SizeLabel").text);
		Do("Size SizeScript.SetSmaller");
		Assert.Equal("16\" x 24\"", Get<Text>("SizeLabel").text);
	}
}
