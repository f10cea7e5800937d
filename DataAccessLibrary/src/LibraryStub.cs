/*
 * Declares an empty public class that has no members.
 */
namespace DataAccessLibrary
{
    public class LibraryStub
    {
        
    }
}
