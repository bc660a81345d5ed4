/*
 * Sends real HTTP requests to a running host. The root path and /Home/Index must both return 200
 * with the Gaia heading, and an unknown controller must return 404.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Gaia.Tests
{
    // Goes through the real host that scripts/gaia-start.sh starts (GAIA_PORT, 8080 by default).
    public class HomePageTests
    {
        [Fact]
        public async Task HomePageIsServedAtRootAndByRouteAndUnknownControllerIsNotFound()
        {
            // The port comes from GAIA_PORT when it is set, otherwise 8080.
            var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" +
                (Environment.GetEnvironmentVariable("GAIA_PORT") ?? "8080")) };
            foreach (string path in new[] { "/", "/Home/Index" })
            {
                HttpResponseMessage response = await client.GetAsync(path);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("<h1>Gaia</h1>", await response.Content.ReadAsStringAsync());
            }
            // The default route maps this path to a controller that doesn't exist.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/NoSuchController")).StatusCode);
        }
    }
}
