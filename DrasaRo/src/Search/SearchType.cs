/*
 * The kinds of person a search can target, plus None.
 */
namespace DrasaRo.Search
{
    public enum SearchType
    {
        Examiner,
        Student,
        Teacher,
        None
    }
}
