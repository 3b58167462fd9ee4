/// <summary>
/// Builds a 500-by-2 grid of 16-byte buffers when the object is created, and exposes it through a
/// public field.
/// </summary>
public class EncryptionArray1 {
    public const int GenerateCount = 500;
    public const int EncryptDataLen = 16;
    public const int GenArrFeatureID = 0;
    public byte[,][] encryptionArray;
    /// <summary>
    /// generate a big array for encryption
    /// </summary>
    public EncryptionArray1() {
        byte[,][] encryptionArr = new byte[GenerateCount, 2][];
        for (int i = 0; i < GenerateCount; i++) {
            // A new byte[,][] leaves every cell null, so each row gets its own pair of zero-filled
            // arrays here.
            encryptionArr[i, 0] = new byte[EncryptDataLen];
            encryptionArr[i, 1] = new byte[EncryptDataLen];
        }
        this.encryptionArray = encryptionArr;
    }
}
