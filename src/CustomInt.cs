/*
 * Maps an int to a letter by its remainder mod 26, so 27 gives "B"; a negative value gives a
 * negative index and throws.
 */
using System.Collections.Generic;

public static class CustomInt
{
    public static string ChangeToAlphabet(this int self)
    {
        var index = self % 26;
        return new List<string>
        {
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"
        }
        [index];
    }
}
