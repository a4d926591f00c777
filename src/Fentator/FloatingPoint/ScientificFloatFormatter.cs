/*
 * Delegate type for any function turning a ScientificFloat into display text.
 */
namespace Fentator.FloatingPoint
{
    public delegate string ScientificFloatFormatter(ScientificFloat scientificFloat);
}
