/*
 * Holds the asset and UI collections assigned in the inspector. Globals.Awake fetches it with
 * GetComponent, so it must sit on the same GameObject as Globals.
 */
using System;
using UnityEngine;

[Serializable]
public class Data : MonoBehaviour
{
	public ButtonsCollection button;
	public ImageCollection image;
	public DesignCollection design ;
	public Fonts fonts ;
	public SoundCollection sound ;
	public Obstacles obstacles;
	public ObstacleTextures obstacleTextures;
	public ObstacleMaterials obstacleMaterials;
	public QualityMaterials qualityMaterials;
	public Shaders shaders;
	public Other other;
	public LightMaterials lightMaterials;

	public virtual void Start()
	{
	
	}
	
	
	public virtual void Update()
	{
	
	}
}
