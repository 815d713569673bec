/*
 * Stand-in for the Spine runtime (Spine.Unity): the scripts name it in a using line only.
 */
namespace Spine.Unity
{
}
