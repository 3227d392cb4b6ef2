/*
 * Shows a hint heading and one randomly chosen localized tip, either on request through UpdateHint
 * or through the static helper. Both paths draw tip numbers from the same range and skip the same
 * exclusion list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LibTRANSVERSE.Helper;

public class HintsController : MonoBehaviour
{
	public ExtendedTextController textBlock1;

	public ExtendedTextController textBlock2;

	private static int NB_MAX;

	private static List<int> AstucesAExclure;

	/// <summary>
	/// UnityEngine.Random.Range with int arguments excludes its upper bound, so draws fall in
	/// 1..43. Six of those are excluded, leaving 37 possible tips, each read under the key
	/// "ASTUCE_" plus the number.
	/// </summary>
	static HintsController()
	{
		HintsController.NB_MAX = 44;
		HintsController.AstucesAExclure = new List<int> { 7, 8, 24, 25, 27, 37 };
	}

	private void Update()
	{
	}

	private void Awake()
	{
		this.textBlock1.Text = LibLOCA.Localisation.GetStringFromResources("HINT_SINGULAR") + LibLOCA.Localisation.GetColon();
		this.Update();
	}

	public void UpdateHint(string texte_force = "")
	{
		try
		{
			// A non-empty forced text replaces the heading and clears the tip line, while the
			// default empty string takes the random path. A null argument throws on Length and is
			// logged by the catch below.
			if (texte_force.Length > 0)
			{
				this.textBlock1.Text = texte_force;
				this.textBlock2.Text = string.Empty;
			}
			else
			{
				this.textBlock1.Text = LibLOCA.Localisation.GetStringFromResources("HINT_SINGULAR") + LibLOCA.Localisation.GetColon();
				int num = -1;
				// -1 is a sentinel that forces at least one draw. The loop then redraws while the
				// number is excluded: drawing 24 repeats, drawing 23 stops.
				while (num == -1 || HintsController.AstucesAExclure.Contains(num))
				{
					num = UnityEngine.Random.Range(1, HintsController.NB_MAX);
				}
				this.textBlock2.Text = LibLOCA.Localisation.GetStringFromResources("ASTUCE_" + num);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateHint"));
		}
	}

	public static string getRandomHint()
	{
		int num = -1;
		while (num == -1 || HintsController.AstucesAExclure.Contains(num))
		{
			num = UnityEngine.Random.Range(1, HintsController.NB_MAX);
		}
		return LibLOCA.Localisation.GetStringFromResources("ASTUCE_" + num);
	}
}
