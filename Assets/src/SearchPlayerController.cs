/*
 * Declares a Unity MonoBehaviour that implements IPageBPM and IDisposable and holds a publicly
 * settable list of ListPlayerSearch items.
 */
using LibLOCA;
using LibMEMOIRE;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;
using UnityEngine.UI;
using TMPro;
using LibTRANSVERSE;
using System.Security;
using Debug = UnityEngine.Debug;
using Random = System.Random;
using Assets.Prefabs.Search;
using LibBDD;
using LibMETIER;
using LibCONSTANTES;
using LibSVC;
using static SearchController;

public partial class SearchPlayerController : MonoBehaviour, LibMETIER.IHM.IPageBPM, IDisposable
{
    #region VARIABLES
    /// <summary>
    /// Both accessors are public, so any caller can replace the whole list as well as change its
    /// items.
    /// </summary>
    public List<ListPlayerSearch> _Data { get; set; }
    #endregion
}
