/*
 * Progress and outcome of a programming run, filled in by the programmer's start method.
 */
namespace privirex.Programmer
{
    class mcuProgrammResult
    {
        public bool Success = false;

        public string ErrorText = "";
        public string ErrorCode = "";

        public bool Error = false;

        public int Percent = 0;
    }
}
