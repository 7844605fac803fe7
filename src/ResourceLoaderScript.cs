/*
 * Sets up a scene from the static GameProperties location strings, so those must be set before
 * either method is called. loadEnvironment installs that location's lightmap and light probes,
 * picks a night or day skybox, and then instantiates the location's field prefab. loadGoalPost
 * instantiates one of two goal prefabs, chosen by the location type.
 */
using UnityEngine;

public class ResourceLoaderScript : MonoBehaviour {

	public GameObject loadEnvironment(){

		Debug.Log ("Location:"+GameProperties.location);
		
		Texture2D lightmap = Resources.Load(GameProperties.location + "LightMap", typeof(Texture2D)) as Texture2D;
		
		LightmapData[] lightmapData = new LightmapData[1];

		LightProbes lightProbes = new LightProbes ();
		lightProbes = Resources.Load ("FutsalLightProbes", typeof(LightProbes)) as LightProbes;


		LightmapData lightmapSlot = new LightmapData();
		lightmapSlot.lightmapFar = lightmap;
		lightmapData[0] = lightmapSlot;
		// Replaces all existing lightmaps with this one-element array, so renderers can only use
		// lightmap index 0.
		LightmapSettings.lightmaps = lightmapData;

		LightmapSettings.lightProbes = lightProbes;

		Material skyBoxMat;

		// Only these five exact names get NightSky; any other location, such as "Futsal01", gets
		// DaySky.
		if (GameProperties.location=="Futsal01Night"||GameProperties.location=="Futsal02Night"||

			GameProperties.location=="Futsal03Night"||GameProperties.location=="Futsal04Night"||GameProperties.location=="Futsal05Night"){
			
			skyBoxMat = Resources.Load("NightSky", typeof(Material)) as Material;
			
		}else{
			
			skyBoxMat = Resources.Load("DaySky", typeof(Material)) as Material;
		}
		
		
		RenderSettings.skybox = skyBoxMat;
		
		return (GameObject) Instantiate(Resources.Load("Environments/FutsalFields/BigField/"+GameProperties.location));
  
	}

	public GameObject loadGoalPost(){

		// This is a case-sensitive exact match, so "Indoor" falls through to the default goal
		// post.
		if(GameProperties.locationType == "indoor"){
			return (GameObject) Instantiate(Resources.Load("GoalPosts/FutsalBigGoalPost"));
		}


		return (GameObject) Instantiate(Resources.Load("GoalPosts/goalPost"));
	}
}
