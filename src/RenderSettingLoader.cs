/*
 * Holds a background scene's lighting setup. When UpdateRenderSetting is called, it copies that
 * setup into the global RenderSettings and installs one lightmap loaded from Resources. The
 * texture is unloaded again when this component is disabled.
 */
using UnityEngine;

public class RenderSettingLoader : MonoBehaviour
{
	public Material skyMat;
	public Color skyColor;
	public Color equatorColor;
	public Color groundColor;
	public bool fogFlag;
	public Color fogColor;
	public float fogDensity;

	public string lightmapPath;
	Texture2D lightmapTex;

	public void UpdateRenderSetting()
	{
        UpdateBGData();
	}

	private void UpdateBGData()
	{
        RenderSettings.skybox = skyMat;
		RenderSettings.ambientSkyColor = skyColor;
		RenderSettings.ambientEquatorColor = equatorColor;
		RenderSettings.ambientGroundColor = groundColor;
		RenderSettings.fog = fogFlag;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;

		LightmapData[] lightmapsData = new LightmapData[1];


		lightmapTex = Resources.Load(lightmapPath, typeof(Texture2D)) as Texture2D;
		lightmapsData[0] = new LightmapData(); 
		lightmapsData[0].lightmapFar = lightmapTex;
		// Replaces all current lightmaps with this single entry. If the path finds no texture,
		// lightmapFar is null.
		LightmapSettings.lightmaps = lightmapsData;
	}
	void OnDisable()
	{
		if(lightmapTex !=null)
		{
			Resources.UnloadAsset(lightmapTex);
		}
	}
}
