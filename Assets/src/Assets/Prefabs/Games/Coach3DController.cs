using UnityEngine;
using Assets.Scripts.UIElements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Humains;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue.Coachs;


namespace Assets.Prefabs.Games
{
	/// <summary>
	/// Attention , il a fallu modifier les layers des objets dans unity en passant les objets dans les layers Player1 et Player2, puis en utilisant la physic matrix pour faire des collisions sélectives
	/// </summary>
	public class Coach3DController : Human3DController
	{
		public void SetMaterial(CoachMatchJoue coach)
		{
			// Skin colour is set through the "_SkinColor" shader property; reading material
			// creates a per-renderer instance, so other models sharing the material are not
			// affected.
			meshRenderer.material.SetColor("_SkinColor", GetSkinColor(coach.CoachObjet.CouleurDePeau));
		}
	}
}
