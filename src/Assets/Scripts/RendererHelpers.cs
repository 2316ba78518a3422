using UnityEngine;

public static class RendererHelpers
{
	// true when the renderer's bounds are at least partly inside the camera's view
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
