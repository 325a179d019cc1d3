/*
 * Comparison operator enum whose six members take the values 0 to 5 in order.
 */
namespace msgmodel
{
    public enum JudgeSymbol
    {
        Equal,
        NotEqual,
        Greater,
        GreaterEqual,
        Less,
        LessEqual
    }
}
