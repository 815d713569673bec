/*
 * Callback delegates shared by the game's scripts: no argument, one argument, two arguments.
 */
namespace CommonWorkFlow
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg1);
    public delegate void Callback<T1, T2>(T1 arg1, T2 arg2);
}
