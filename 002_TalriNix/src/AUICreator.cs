using UnityEngine;

/// <summary>
/// Builds screen-space pictures as textured quads placed in front of a camera, so that 3D objects
/// nearer to the camera are drawn over them.
/// </summary>
public static class AUICreator
{
	/// <summary>
	/// rect is in GUI pixels (origin at the top left); depth is the quad's distance from the
	/// camera.
	/// </summary>
	public static GameObject createTexMesh(Rect rect, Texture tex, float depth, Camera cam)
	{
		return createTexMesh(rect.x, rect.y, rect.width, rect.height, tex, depth, cam);
	}

	public static GameObject createTexMesh(float x, float y, float width, float height, Texture tex, float depth, Camera cam)
	{
		GameObject obj = new GameObject("TexMesh");

		// Screen points have their origin at the bottom left, GUI points at the top left.
		float bottom = Screen.height - (y + height);
		float top = Screen.height - y;
		Vector3[] corners = new Vector3[] {
			cam.ScreenToWorldPoint(new Vector3(x, bottom, depth)),
			cam.ScreenToWorldPoint(new Vector3(x + width, bottom, depth)),
			cam.ScreenToWorldPoint(new Vector3(x, top, depth)),
			cam.ScreenToWorldPoint(new Vector3(x + width, top, depth)) };

		Mesh mesh = new Mesh();
		mesh.vertices = corners;
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		mesh.RecalculateNormals();
		obj.AddComponent<MeshFilter>().mesh = mesh;

		MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
		renderer.material = new Material(@"Shader ""Basic"" { Properties { _MainTex(""Base"",2D)=""white"" {} } SubShader { Blend SrcAlpha OneMinusSrcAlpha Tags {""Queue"" = ""Transparent"" }  Pass {   Cull Off ZWrite Off   SetTexture [_MainTex] { combine texture }  } }}");
		renderer.material.mainTexture = tex;

		return obj;
	}
}
