/*
 * Panel for choosing the arena camera type and its zoom. Remplir lists every available camera in
 * the combo box and marks the one matching the current type. It then restores the slider and shows
 * the zoom controls only for cameras that allow zooming. Choosing a camera calls SetCamera, which
 * sets the projection and then calls SetZoom to place the camera. SaveSettings copies the type and
 * zoom into the stored options.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using Guid = System.Guid;
using LibMETIER.IHM;
using LibMETIER.Matchs.Joue.Camera;
using LibMEMOIRE.Options;
using UnityEngine;


public class CameraChoiceController : MonoBehaviour, IPageBPM
{
    public ExtendedTextController textCamera;
    public ExtendedTextController textZoom;

    public ComboBox comboboxCamera;
    public SliderController sliderZoom;
    public Arena3DController world;
	private CameraType _type;
	private float _zoom;
	private CameraInfo _info;

	public CameraType TypeCamera { get { return _type; } }

    public void Remplir()
    {
		textCamera.Text = LibLOCA.Localisation.GetStringFromResources ("CAMERA_TYPE") + LibLOCA.Localisation.GetColon();
		textZoom.Text = LibLOCA.Localisation.GetStringFromResources ("CAMERA_ZOOM") + LibLOCA.Localisation.GetColon();
		
		// The zoom is kept aside while the combo box is rebuilt and then put back on the slider,
		// so the slider shows the earlier value.
		var zoomsave = _zoom;

        comboboxCamera.ClearItems ();
		var list = new List<ComboBox.OptionData>();


		var cameras = CameraInfo.GetAllCameras ();
		foreach (var camera in cameras)
		{
			if (camera.IsAvailable)
			{
				list.Add (new ComboBox.OptionData (camera.Name, null, camera, null, null) { isSelected = ( camera.Type == _type) });
			}
		}
        comboboxCamera.AddItems(list);

		sliderZoom.Value = zoomsave;

        DisplayOrHideSlider ();
    }

	public void combobox_selectionChanged(ComboBox comboBox, ComboBox.OptionData item)
	{
		var cam = (CameraInfo)item.Tag;
        // A new camera always starts at zoom 1, the full-zoom position.
        SetCamera(cam.Type, 1);

        DisplayOrHideSlider ();
	}

    private void DisplayOrHideSlider()
    {
        // Camera info is loaded lazily here in case SetCamera has not run yet.
        if (_info == null) _info = CameraInfo.GetCameraInfos(_type);

        textZoom.gameObject.SetActive(_info.CanChangeZoom);
		sliderZoom.gameObject.SetActive(_info.CanChangeZoom);
    }


	public void SetCamera(CameraType type, float zoom)
	{
		_type = type;
		_zoom = zoom;

		sliderZoom.Value = _zoom;

		//On redéfini caméra ortho ou pas
		_info = CameraInfo.GetCameraInfos(type);
		// Only the two top-down types use an orthographic projection.
		switch (type)
		{
			case CameraType.Haut:
			case CameraType.HautFixe:

				world.cameraWorld.orthographic = true;
				world.cameraWorld.orthographicSize = _info.SizeOrthographic;
				break;
			default:
				world.cameraWorld.orthographic = false;
				break;
		}

		SetZoom(zoom);
	}

    private void SetZoom(float zoom)
    {
		if (_info == null) _info = CameraInfo.GetCameraInfos(_type);
        _zoom = zoom;

		// Every zoom starts again from the full-zoom position and rotation, so repeated changes do
		// not add up.
		world.cameraWorld.transform.position = _info.PositionZoomFull;
		world.cameraWorld.transform.eulerAngles = _info.Rotation;

		switch (_type)
		{
			case CameraType.Haut:
			case CameraType.HautFixe:
				// Example: SizeOrthographic 10, ScaleZoomMax 5 and zoom 0.6 give an orthographic
				// size of 10 + 0.4 × 5 = 12.
				world.cameraWorld.orthographicSize = _info.SizeOrthographic + (1.0f - zoom) * _info.ScaleZoomMax;
				break;
			default:
				// At zoom 1 the distance is 0 and the camera stays at PositionZoomFull. Lower
				// zooms pull it back along a direction built from its Euler angles.
				float distance = -_info.ScaleZoomMax * ( 1 - zoom );
				float axisX = world.cameraWorld.transform.eulerAngles.x + 90;
				float axisY = -1 * (world.cameraWorld.transform.eulerAngles.y - 90);
				axisX = (axisX / 180) * (float)Math.PI;
				axisY = (axisY / 180) * (float)Math.PI;
				float radiusPositionCamera = distance;

				float xnew = radiusPositionCamera * Mathf.Sin( axisX ) * Mathf.Cos( axisY );
				float ynew = radiusPositionCamera * Mathf.Sin( axisX ) * Mathf.Sin( axisY );
				float znew = radiusPositionCamera * Mathf.Cos( axisX );

				float x = _info.PositionZoomFull.x;
				float y = _info.PositionZoomFull.y;
				float z = _info.PositionZoomFull.z;
	

				// The cosine term is added to y and the y-sine term to z, which matches Unity's
				// y-up axes.
				world.cameraWorld.transform.position = new Vector3( x + xnew, y + znew, z + ynew);
				break;
		}
    }

	public void SliderZoomChanged(SliderController slider, float value)
	{
		SetZoom (value);
	}


    public void SaveSettings()
    {
		// The values are written into the shared options object here; nothing is stored before
		// this call.
		Options_Memoire.Params.Camera = _type;
		Options_Memoire.Params.CameraZoom = _zoom;
    }

	#region implémentation de Imanagerpage

	public bool CanBeRemovedFromGridCenter()
	{
		return true;
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	public StateUserControl GetState()
	{
		// This page keeps no state to restore.
		return null;
	}

	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
	}

	public void RemplirBack(StateUserControl state)
	{
	}
	#endregion
}
