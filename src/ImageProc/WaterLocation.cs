namespace ImageProc
{
    /// <summary>
    /// 水印位置，顺序与 Window1 中 cmbLocation 的九个选项一致
    /// </summary>
    public enum WaterLocation
    {
        /// <summary>
        /// Declaration order fixes the values 0 to 8, so reordering shifts the combo's indices.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        MidLeft,
        MidCenter,
        MidRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
