/*
 * Declares an internal class with no members, so it carries no state or behavior.
 */
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    class PmxUpdateManager
    {
    }
}
