using UnityEngine;
/// <summary>
/// Расширение RendererРассширение рендерера 
/// </summary>
public static class RendererExtensions
{
    /// <summary>
    /// Видет ли камера рендерер
    /// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		// Tests the renderer's axis-aligned bounds against the camera frustum, so a renderer can
		// count as visible when only its box overlaps the view.
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);

	}
}
