/*
 * Builds the body of message type 16: the team whose id is stored in Info_comple, a text keyed
 * MESSAGE_16_0 plus the team's sex suffix, a link for #t1 and the club image.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibTRANSVERSE;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
	/// <summary>
	/// Message d'email n°016
	/// </summary>
	public class MessageEmailType16 : HeritageMessageEmail, IMessageCalendrier
	{
		public const int Type = 16;
		
		public MessageEmailType16(MessageEmail mess) : base(mess)
		{
		}
		
		public override GameObject GetContenuEmail(MessagingScript control)
		{
			//variables
			string FinalText = string.Empty;

			List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();

			try
			{
				// sexe starts empty but is overwritten from the team before it is used, unless the
				// lookup throws first.
				string sexe = string.Empty;

				// Non-numeric Info_comple makes Convert.ToInt32 throw. The catch then logs it, and
				// the message renders with empty text and no links.
				Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId((Convert.ToInt32(Info_comple)));

				sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(equipe.Sexe);
				FinalText = LibLOCA.Localisation.GetStringFromResources("MESSAGE_16_0" + sexe);
                int[] idImage = new []{ equipe.IdEquipe };
				// The template's #t1 is registered as is; with a single link there is no
				// renumbering as in the statistics messages.
				AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperliens);
				control.SetImages(idImage, new[] {(int) AffichageDesHyperlinks.DEFAULT_IMAGE_TYPE.CLUB});
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
			}

			return GetDefaultTextBlock(FinalText, hyperliens, TextAlignmentOptions.MidlineLeft);
		}
	}
}
