/*
 * Pairs a stored value with its display text; ToString returns Text, so controls listing items
 * through ToString show Text.
 */
namespace PathPick.UI
{
    /// <summary>ComboOption：下拉框选项，显示 Text，保存 Value。</summary>
    public sealed class ComboOption<T>
    {
        public T Value { get; set; }
        public string Text { get; set; }

        public override string ToString() { return Text; }
    }
}
