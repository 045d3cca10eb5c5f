/*
 * Compiles user C# with Roslyn scripting, runs it against an image and packages the output.
 * CreateRunner compiles once and rejects code with error diagnostics. Run can then execute the
 * script with an ImageProcessScriptParameter as its globals. Run returns a clone of the selected
 * output image and, for reference runs, clones of every MatWrapper variable plus the original
 * image, then disposes the script's own disposable variables. The returned ImageProcessResult owns
 * those clones and releases them in Dispose.
 */
using ControlExtensions;
using ImageInterface;
using ImageProcess;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ImageProcessScript
{
    /// <summary>
    /// Holds the clones produced by a script run; disposing it disposes the output image and every
    /// reference image.
    /// </summary>
    public class ImageProcessResult : IDisposable
    {
        private readonly MatWrapper _image;
        private readonly string _errorMessage;
        private readonly DisposableDictionary<string, MatWrapper> _referenceImages;

        public ImageProcessResult(MatWrapper image, string errorMessage, DisposableDictionary<string, MatWrapper> referenceImages)
        {
            _image = image;
            _errorMessage = errorMessage;
            _referenceImages = referenceImages;
        }
        public MatWrapper Image { get => _image; }
        public string ErrorMessage { get => _errorMessage; }

        public MatWrapper GetReferenceImage(string imageName) => _referenceImages.Values[imageName];
        /// <summary>
        /// Wraps an image with an empty error message and no reference images.
        /// </summary>
        public static ImageProcessResult CreateDefault(MatWrapper image) => new ImageProcessResult(image, "", new DisposableDictionary<string, MatWrapper>(new Dictionary<string, MatWrapper>()));

        public void Dispose()
        {
            _image.Dispose();
            _referenceImages.Dispose();
        }
    }
    /// <summary>
    /// Globals object for the script: its public properties are visible to script code by bare
    /// name, such as OriginalImage, ReferenceImages and Token.
    /// </summary>
    public class ImageProcessScriptParameter
    {
        private readonly MatWrapper _originalImage;
        private readonly IReferenceImages _referenceImages;
        private readonly CancellationToken _cancellationToken;

        public ImageProcessScriptParameter(MatWrapper originalImage, IReferenceImages referenceImages, CancellationToken cancellationToken)
        {
            _originalImage = originalImage;
            _referenceImages = referenceImages;
            _cancellationToken = cancellationToken;
        }

        public MatWrapper OriginalImage => _originalImage;
        public IReferenceImages ReferenceImages => _referenceImages;
        public CancellationToken Token => _cancellationToken;

    }
    public class NullReferenceImages : IReferenceImages
    {
        public MatWrapper GetImage(string imageName, CancellationToken token)
        {
            throw new NotSupportedException();
        }
    }

    public class ImageProcessScriptRunner
    {
        private readonly string _code;
        private readonly Script<object> _script;
        private readonly string _outputImageName;

        public ImageProcessScriptRunner(string code, Script<object> script, string outputImageName)
        {
            _code = code;
            _script = script;
            _outputImageName = outputImageName;
        }

        /// <summary>
        /// The isReference flag decides whether script variables are captured as named reference
        /// images or an empty dictionary is returned.
        /// </summary>
        public ImageProcessResult Run(MatWrapper originalImage, IReferenceImages referenceImages, bool isReference, CancellationToken cancellationToken)
        {
            var globals = new ImageProcessScriptParameter(originalImage, referenceImages, cancellationToken);
            // Blocks the calling thread until the script finishes; exceptions from the script
            // propagate from here.
            var state = _script.RunAsync(globals).GetAwaiter().GetResult();
            try
            {
                var resultImage = this.GetResultImage(state, originalImage).Clone();
                // Each MatWrapper variable is cloned under its own name and the original image is
                // added as "OriginalImage"; a script variable with that name makes ToDictionary
                // throw on the duplicate key.
                var resultReferenceImages = isReference ?
                    new DisposableDictionary<string, MatWrapper>(state.Variables.Where(s => s.Value is MatWrapper).Select(s => new KeyValuePair<string, MatWrapper>(s.Name, ((MatWrapper)s.Value).Clone()))
                                    .Concat(new KeyValuePair<string, MatWrapper>[] {
                                        new KeyValuePair<string, MatWrapper>("OriginalImage", originalImage.Clone())
                                    }).ToDictionary(p => p.Key, p=> p.Value))
                    :
                    new DisposableDictionary<string, MatWrapper>(new Dictionary<string, MatWrapper>());
                return new ImageProcessResult(resultImage, "", resultReferenceImages);
            }
            finally
            {
                // Runs after cloning, so the returned images stay usable while the script's own
                // disposable variables are released.
                foreach(var variable in state.Variables)
                {
                    (variable.Value as IDisposable)?.Dispose();
                }
            }
        }
        /// <summary>
        /// Selects the original image when the output name equals the original-image code name,
        /// otherwise the script variable with that name.
        /// </summary>
        private MatWrapper GetResultImage(ScriptState<object> state, MatWrapper originalImage)
        {
            if (_outputImageName.Equals(new ImageProcess.ImageProcessVariableNameOriginalImage().CodeName))
            {
                return originalImage;
            }
            // Throws if no variable has that name, or if its value is not a MatWrapper.
            return (MatWrapper)state.Variables.First(v => v.Name == _outputImageName).Value;
        }
    }

    public static class ImageProcessScriptRunnerFactory
    {
        public static ImageProcessScriptRunner CreateRunner(string code, string outputImageName)
        {
            var options = ScriptOptions.Default
                .AddReferences(typeof(MatWrapper).Assembly)
                .AddReferences(typeof(ImageProcessGeometryFunctions).Assembly)
                .AddImports("System");

            // Compiling against ImageProcessScriptParameter lets the code reference its members
            // directly.
            var script = CSharpScript.Create(code, options, globalsType: typeof(ImageProcessScriptParameter));

            var diagnostics = script.Compile().ToArray();
            
            // Only errors stop creation; warnings are dropped.
            var errors = diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).ToArray();
            if (errors.Any())
                throw new CompilationErrorException("Compilation error", ImmutableArray.ToImmutableArray(errors));

            return new ImageProcessScriptRunner(code, script, outputImageName);
        }
    }

    public interface IReferenceImages
    {
        MatWrapper GetImage(string imageName, CancellationToken token);
    }
}
