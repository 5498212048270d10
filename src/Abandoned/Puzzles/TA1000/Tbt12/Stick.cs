namespace Abandoned.Puzzles.TA1000.Tbt12
{
  // Slides between two local positions like a tumbler.
  public class Stick : Tumbler
  {
  }
}
