using System;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Gaia.Tests
{
    // Goes through the real host that scripts/gaia-start.sh starts (GAIA_PORT, 8080 by default).
    public class HomePageTests
    {
        [Fact]
        public void HomePageIsServedAtRootAndByRouteAndUnknownControllerIsNotFound()
        {
            var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" +
                (Environment.GetEnvironmentVariable("GAIA_PORT") ?? "8080")) };
            foreach (string path in new[] { "/", "/Home/Index" })
            {
                HttpResponseMessage response = client.GetAsync(path).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("<h1>Gaia</h1>", response.Content.ReadAsStringAsync().Result);
            }
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("/NoSuchController").Result.StatusCode);
        }
    }
}
