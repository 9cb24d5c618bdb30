/*
 * Holds the revision number and a flag that makes Version() append a plus sign.
 */
namespace NorreTo
{
  class Revision
  {
    static public int revision = 103;
    static public int revmod = 1;
  }
}
