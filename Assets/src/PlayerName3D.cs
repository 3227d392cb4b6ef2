/*
 * Keeps a floating name label over a 3D player on screen. SetPlayerName projects a point 2.5 units
 * along z from the player's position into screen space, refreshes the text only when the player id
 * changes, and moves the label's 2D body to that point.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Camera;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;
using UnityEngine.UI;

using LibMETIER.Joueurs;
using CameraType = LibMETIER.Matchs.Joue.Camera.CameraType;

public class PlayerName3D : MonoBehaviour
{
    public ExtendedTextController text;
    public Rigidbody2D Rigidbody;
    private JoueurMatchJoue _currentPlayer;

    void Start()
    {
    }

    void Update()
    {

    }

    public void SetPlayerName(Player3DController player, JoueurMatchJoue joueur, Camera cameraGame, Vector3 positionPlayer3D, CameraType cameraType)
    {
        try
        {
            Vector3 pos = cameraGame.WorldToScreenPoint(new Vector3(positionPlayer3D.x, positionPlayer3D.y, positionPlayer3D.z + 2.5f));
            // On the first call _currentPlayer is null, so the label is shown and filled.
            if (_currentPlayer == null || joueur.ObjetJoueur.EtatCivil.IdJoueur != _currentPlayer.ObjetJoueur.EtatCivil.IdJoueur)
            {
                this.text.gameObject.SetActive(true);
                text.SetText(joueur.ObjetJoueur.EtatCivil.NomCourt, true);
            }
            Vector2 pos2d = new Vector2(pos.x, pos.y);
            switch (cameraType)
            {
                // Head cameras lift the label 35 units; other cameras use the projected point.
                case CameraType.CAMERA_HEAD_COACH:
                case CameraType.CAMERA_HEAD_PLAYER:
                    pos2d.y += 35;
                    break;
            }
            Vector2 speed = pos2d - this.Rigidbody.position;
            // Gaps of 0.1 or less are ignored; a larger gap is closed in one move.
            if (speed.magnitude > 0.1)
                Rigidbody.MovePosition(Rigidbody.position + speed);
            _currentPlayer = joueur;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetPlayerName"));
        }
    }
}
