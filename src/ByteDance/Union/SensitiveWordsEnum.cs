/*
 * Three verdict values starting at 1, so a zeroed value matches none.
 */
namespace ByteDance.Union
{
    public enum SensitiveWordsEnum
    {
        PASS = 1,
        REJIECT = 2,
        UNKNOW = 3,
    }
}
