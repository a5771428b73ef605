/*
 * Tests processimagesupload.aspx by posting a hand-built multipart body with one file part as a
 * signed-in lecturer. The tests check the redirect to the image gallery, which files land in
 * Images/upload of the site copy, the refusal of a folder that does not exist, and the sign-in
 * redirect for a visitor without a session.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class ImagesUploadTests : IClassFixture<Site>
    {
        private readonly Site site;
        private readonly string folder;

        public ImagesUploadTests(Site site)
        {
            this.site = site;
            folder = Path.Combine(site.Root, "Images", "upload");
            // xUnit builds a new instance of the class for each test while the Site fixture is
            // shared, so the folder is emptied here before every test.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
        }

        private Answer Upload(string fileName, string cif)
        {
            // The boundary "b" must match the one in the content type; the fixed payload lets the
            // saved file be compared byte for byte.
            byte[] body = Encoding.UTF8.GetBytes("--b\r\nContent-Disposition: form-data; name=\"f\"; filename=\"" + fileName
                + "\"\r\nContent-Type: application/octet-stream\r\n\r\nimage bytes\r\n--b--\r\n");
            return site.Send("/Sites3/processimagesupload.aspx?rif=r1&cif=" + cif, site.SignIn("lecturer_id=2"), "multipart/form-data; boundary=b", body);
        }

        [Fact]
        public void SavesAnImageUnderATimeStampedNameAndGoesToTheGallery()
        {
            Answer answer = Upload("photo.PNG", "/Images/upload");
            Assert.Equal(302, answer.Status);
            Assert.Equal("/admin/ftb.imagegallery.aspx?rif=r1&cif=/Images/upload&ftb=txtNews", answer.Headers["Location"]);
            string saved = Assert.Single(Directory.GetFiles(folder));
            // Expects "20", six to twelve more digits, a "0", then the uploaded extension with its
            // case kept (".PNG" stays upper case).
            Assert.Matches("^20\\d{6,12}0\\.PNG$", Path.GetFileName(saved));
            Assert.Equal("image bytes", File.ReadAllText(saved));
        }

        [Fact]
        public void SavesNoOtherFile()
        {
            Assert.Equal(302, Upload("notes.txt", "/Images/upload").Status);
            // A file that is not an image still gets the redirect, but nothing is written.
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void RefusesAFolderThatIsNotThere()
        {
            Assert.Contains("Yêu cầu không hợp lệ.", Upload("photo.png", "/Images/none").Body);
        }

        [Fact]
        public void SendsAVisitorWithoutSessionToSignIn()
        {
            Answer answer = site.Get("/Sites3/processimagesupload.aspx?rif=r1&cif=/Images/upload");
            Assert.Equal("/sites3/sto.aspx", answer.Headers["Location"]);
            // Confirms that the redirect target answers, since SignIn depends on it.
            Assert.Equal(200, site.Get("/sites3/sto.aspx?lecturer_id=2").Status);
        }
    }
}
