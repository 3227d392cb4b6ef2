/*
 * Sets up the court's look when Init receives the arena controller. Init stores that reference and
 * assigns the CourtInternational mesh and its default material to this GameObject's MeshFilter and
 * MeshRenderer.
 */
using LibMETIER.Matchs;
using LibSVC.Equipes;
using UnityEngine;


public class CourtController : MonoBehaviour {

	public Mesh CourtInternational;
    public Mesh CourtNBA;

    public Material Material_Court_International_Default;
    public Material Material_Court_NBA_Default;

	private Arena3DController _world;

	public MeshRenderer CourtFrame;

	public CourtController()
	{
	}

	void Start () 
	{
	}

	void Update () 
	{
	}


    public void Init(  Arena3DController gameWorld )
    {

		_world = gameWorld;


        MeshFilter meshFilterTerrain = GetComponent<MeshFilter>();

        meshFilterTerrain.mesh = this.CourtInternational;

        MeshRenderer meshTerrain = GetComponent<MeshRenderer>();
        meshTerrain.material = Material_Court_International_Default;


    }



}
