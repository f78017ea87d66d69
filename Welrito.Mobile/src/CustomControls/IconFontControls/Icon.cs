/*
 * An immutable pairing of a lookup key with the single font character that key renders.
 */
namespace Welrito.Mobile.CustomControls.IconFontControls
{
    public class Icon
    {
        public char Character { get; }
        public string Key { get; }

        public Icon(string key, char character)
        {
            Character = character;
            Key = key;
        }
    }
}
