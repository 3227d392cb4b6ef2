/*
 * Wraps a competition information record so that it can build its own UI content as a pooled text
 * object. GetContenuInformation is the virtual entry point, and in this base form it returns an
 * empty block. GetDefaultTextBlock is the shared builder: it takes an object from the ExtendedText
 * pool, formats the hyperlinked text, names the object after the record's type code and lets the
 * block grow vertically to fit its text.
 */
using LibCONSTANTES.IHM;
using Assets.Prefabs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LibTRANSVERSE.Helper;
using TMPro;

namespace Assets.Prefabs.Competitions.Informations
{
    public class HeritageInformationChampionnat : LibMETIER.Competitions.InformationChampionnat
    {
        public HeritageInformationChampionnat(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }
        public virtual GameObject GetContenuInformation(InformationsCompetitionController control) {
            //VIDE
            return GetDefaultTextBlock("", new List<AffichageDesHyperlinks>());
        }

        protected GameObject GetDefaultTextBlock(string txt, List<AffichageDesHyperlinks> links, TextAlignmentOptions alignment = TextAlignmentOptions.MidlineLeft) {
            GameObject newGO = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
            ExtendedTextController eTxt = newGO.GetComponent<ExtendedTextController>();
            eTxt.TextMeshPro.alignment = alignment;
            // Setting some more options
            eTxt.TextMeshPro.margin = new Vector4(3f, 3f, 3f, 3f); // left,top,right,bottom

            eTxt.GetXamlHyperlink(txt,links,false);
            newGO.name = "Content Information (" + TypeInformation + ")";

            // Width is left to the parent layout while height follows the text's preferred size,
            // so a long text makes the block taller.
            ContentSizeFitter contentSizeFitter = newGO.GetComponent<ContentSizeFitter>();
            contentSizeFitter.enabled = true;
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            return newGO;
        }
    }
}
