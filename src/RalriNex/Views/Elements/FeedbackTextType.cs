/*
 * Perfect, AlmostPerfect or Fail feedback kinds, numbered from zero.
 */
namespace RalriNex.Views.Elements
{
    public enum FeedbackTextType
    {
        Perfect,
        AlmostPerfect,
        Fail, 
    }
}
