/*
 * Keeps one static table of camera settings for a played match, each entry holding a camera type,
 * full-zoom position, rotation, zoom permission, availability, maximum zoom scale and optional
 * orthographic size. The entries' localized names are resolved once, when the table is built on
 * the class's first use. Callers either get every camera sorted by name or look one up by type.
 * Both return the shared CameraInfo instances, so a change made by one caller is seen by all.
 */
using LibLOCA;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LibMETIER.Matchs.Joue.Camera
{
    public class CameraInfo
    {
        public CameraType Type { get; set; }
        public Vector3 PositionZoomFull { get; set; }
        public Vector3 Rotation { get; set; }
        public bool CanChangeZoom { get; set; }
        public bool IsAvailable { get; set; }
        public float ScaleZoomMax { get; set; }
        public string Name { get; set; }
        public float SizeOrthographic { get; set; }

        /// <summary>
        /// The resource key is "CAMERA_NAME" plus the type name in upper case; CameraType._TV
        /// therefore reads "CAMERA_NAME_TV".
        /// </summary>
        public CameraInfo(CameraType type, Vector3 positionZoomFull, Vector3 rotation, bool canChangeZoom, bool isAvailable = true, float scaleZoomMax = 20f)
        {
            Type = type;
            PositionZoomFull = positionZoomFull;
            Rotation = rotation;
            CanChangeZoom = canChangeZoom;
            ScaleZoomMax = scaleZoomMax;

            Name = LibLOCA.Localisation.GetStringFromResources("CAMERA_NAME" + type.ToString().ToUpper());
            IsAvailable = isAvailable;
        }

        /// <summary>
        /// One entry per type. The Coach and TV cameras are marked unavailable and cannot zoom;
        /// only the two 2D cameras set an orthographic size.
        /// </summary>
        private static List<CameraInfo> infos = new List<CameraInfo>()
        {
            new CameraInfo(CameraType._Coach,new Vector3(0f,0f,0f), new Vector3(0f,0f,0f), false, false),
            new CameraInfo(CameraType._TV,new Vector3(0f,0f,0f), new Vector3(0f,0f,0f), false, false),

            new CameraInfo(CameraType._2D_Vertical,new Vector3(0f,0f,15f), new Vector3(0f,180f,0f),true){ SizeOrthographic = 23f },
            new CameraInfo(CameraType._2D_Horizontal,new Vector3(0f,0f,15f), new Vector3(0f,180f,-90f),true){ SizeOrthographic = 10f },

            new CameraInfo(CameraType._East,new Vector3(0f,24f,8f), new Vector3(110f,0f,0f),true),
            new CameraInfo(CameraType._North,new Vector3(-13f,0f,15f), new Vector3(0f,145f,90f),true),
            new CameraInfo(CameraType._South,new Vector3(13f,0f,15f), new Vector3(0f,-145f,-90f),true),
            new CameraInfo(CameraType._SouthEast,new Vector3(10f,-20f,8.5f), new Vector3(-43f,217f,-50f),true),
            new CameraInfo(CameraType._West,new Vector3(0f,-24f,8f), new Vector3(-70f,-180f,0f),true),
        };

        public static List<CameraInfo> GetAllCameras()
        {
            // Builds a new list sorted by localized name on each call, but the elements are the
            // shared table entries.
            return infos.OrderBy(u => u.Name).ToList();
        }

        public static CameraInfo GetCameraInfos (CameraType type)
        {
            // Returns null when the table has no entry for the type.
            return infos.Where(u => u.Type == type).FirstOrDefault();
        }
    }
}
