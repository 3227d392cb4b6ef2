using LibMETIER.IHM;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Logique de résumé composant Unity (MonoBehaviour).
/// </summary>
/// <remarks>Classe Parente : 
/// - MonoBehaviour
/// </remarks>
public class SummaryController : MonoBehaviour
{
    /// <summary>
    /// Méthode qui initialise la page
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Méthode qui met à jour la page
    /// </summary>
    private void Update()
    {
    }
}
