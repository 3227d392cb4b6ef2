namespace LibMETIER.Matchs.Joue.Camera
{
    /// <summary>
    /// Les types de cameras possible
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Available camera views; the leading underscore lets names such as 2D start with a digit.
        /// </summary>
        _South, _North, _West, _East, _2D_Vertical, _2D_Horizontal, _SouthEast, _Coach, _TV, Haut, HautFixe, Banc, CAMERA_HEAD_COACH, CAMERA_HEAD_PLAYER
    }
}
