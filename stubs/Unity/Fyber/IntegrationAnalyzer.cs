// Stand-in for the Fyber SDK's IntegrationAnalyzer: its test suite UI is not shown here.
using UnityEngine;

namespace FyberPlugin
{
    public static class IntegrationAnalyzer
    {
        public static void ShowTestSuite()
        {
            Debug.Log("Fyber (stand-in): the integration test suite has no screen here");
        }
    }
}
