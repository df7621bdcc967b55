/*
 * Declares an empty public class with no members.
 */
namespace ZenlaVo
{
    public class Class1
    {
    }
}
