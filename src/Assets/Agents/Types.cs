/// <summary>
/// Types of cells and their sub types.
/// </summary>
public static class Types
{
    public enum CellType { Transporter, Bucket, Mixer }

    public enum BucketSubType { None, Red, Green, Blue }

    public enum TransporterSubType { L_R, L_T, L_B, L_TR, L_RB, L_TRB }

    public enum MixerSubType { Plus, Minus, Multiply, Divide }
}
