/// <summary>
/// The grade a note's hit is judged at; MBVosJudge shows the child named after it.
/// </summary>
public enum JudgeType
{
    Perfect,
    Cool,
    Bad,
    Miss,
}
