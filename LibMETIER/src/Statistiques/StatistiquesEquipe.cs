/*
 * Declares a serializable team statistics type that adds no members to its Statistiques base.
 */
using LibCONSTANTES;
using UnityEngine;
using LibMETIER;

namespace LibMETIER.Statistiques
{
	[System.Serializable]
	public class StatistiquesEquipe : Statistiques
	{

	}
}
