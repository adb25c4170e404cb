/*
 * Carries the outcome of a contest opt-in and its response message.
 */
namespace ZenreVik.Core.Models
{
    public class ContestOptInResult
    {
        public bool OptInSuccess { get; set; }
        public string ResponseMessage { get; set; }
    }
}
