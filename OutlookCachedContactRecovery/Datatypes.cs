/*
 * Declares an empty public class in this namespace, with no members.
 */
namespace OutlookContactRecovery
{
    public class Datatypes
    {
    }
}
