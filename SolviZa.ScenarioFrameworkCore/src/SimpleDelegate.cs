namespace SolviZa.ScenarioFrameworkCore
{
    // When methods need a very common delegate, then do it here
    public delegate void SimpleDelegate<TType>(TType sender);
}
