/*
 * Lets a tile be prepared for static batching from the inspector. Setting staticCombineNow makes
 * the next Update destroy child lights that have no flare, disable child particle systems when the
 * quality level is below 2, and then combine the tile's meshes with StaticBatchingUtility.
 */
using System;
using UnityEngine;

public class SceneryTileComponent : MonoBehaviour
{
    public int tileID;
    public float width;
    public bool makeNewMesh;
    public bool useCombineTransform;
    public bool combineMeshesNow;
   
    public bool staticCombineNow;

    public void Update()
    {
        if(staticCombineNow)
        {
            // The flag is cleared before the work runs, so each time it is set the work happens
            // once and not on every frame.
            staticCombineNow = false;
            DestroyAllLights();
            if(QualitySettings.GetQualityLevel() < 2)
            {
                DisableAllParticles();
            }
            StaticCombineMeshes();
        }
    }

    public void DestroyAllLights()
    {
        Light[] AllLights = GetComponentsInChildren<Light>();

        for(uint i = 0; i < AllLights.Length; ++i)
        {
            // Lights with a flare are kept. For any other light its whole GameObject is destroyed,
            // along with any other components and children on it.
            if(AllLights[i].flare != null)
            {
                continue;
            }

            UnityEngine.Object.Destroy(AllLights[i].gameObject);
        }
    }

    public void DisableAllParticles()
    {
        ParticleSystem[] AllParticles = GetComponentsInChildren<ParticleSystem>();
       
        for(uint i = 0; i < AllParticles.Length; ++i)
        {
            AllParticles[i].gameObject.SetActive(false);
        }
    }

    public void StaticCombineMeshes()
    {
        StaticBatchingUtility.Combine(gameObject);
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
