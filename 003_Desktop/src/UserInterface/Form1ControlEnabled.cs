/*
 * Declares two delegate types, each taking a single bool argument.
 */
namespace UserInterface
{
		public delegate void Form1ControlEnabled(bool Enable);
		public delegate void SetMainFormTopMostHandle(bool topmost);
}
