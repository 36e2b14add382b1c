// The game's kept values (gold, costume bits, collection bits), saved by DataManager under "sdata".
// Plain form: the values in SecureDataType order, separated by commas.
namespace GalsafenUtils
{
    public enum SecureDataType
    {
        eGold,
        eCloth,
        eChunk1,
        eChunk2,
        eChunk3,
        eChunk4,
        eChunk5,
        eChunk6,
        eSecureDataSize,
    }

    public class SecureData
    {
        int[] _data = new int[(int)SecureDataType.eSecureDataSize];

        public int GetDataNum(SecureDataType type)
        {
            return _data[(int)type];
        }

        public void SetDataNum(SecureDataType type, int value)
        {
            _data[(int)type] = value;
        }

        public string Encode()
        {
            string[] parts = new string[_data.Length];
            for (int i = 0; i < _data.Length; i++)
                parts[i] = _data[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            return string.Join(",", parts);
        }

        // Reads what Encode wrote; missing or unreadable values stay 0.
        public void Parse(string encoded)
        {
            _data = new int[(int)SecureDataType.eSecureDataSize];
            if (string.IsNullOrEmpty(encoded))
                return;

            string[] parts = encoded.Split(',');
            for (int i = 0; i < parts.Length && i < _data.Length; i++)
            {
                int value;
                if (int.TryParse(parts[i], System.Globalization.NumberStyles.Integer,
                                 System.Globalization.CultureInfo.InvariantCulture, out value))
                    _data[i] = value;
            }
        }
    }
}
