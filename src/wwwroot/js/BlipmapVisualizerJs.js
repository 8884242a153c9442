// Live preview of the blip grid: one canvas in div#blipmapvisualizer, drawn and animated
// from the settings below, which start at AppState's defaults and are shared by all panels.
const settings = { active: true, animationActive: true, framerate: 5, colorShiftRate: 0.5, rows: 5, cols: 5 };
const blipSize = 40;
let canvas = null;
let timer = null;
let shift = 0;

function draw() {
    if (!canvas) return;
    canvas.width = settings.cols * blipSize;
    canvas.height = settings.rows * blipSize;
    if (!settings.active) return;
    const context = canvas.getContext("2d");
    for (let row = 0; row < settings.rows; row++) {
        for (let col = 0; col < settings.cols; col++) {
            context.fillStyle = `hsl(${(shift + col * 45 + row * 105) % 360}, 100%, 50%)`;
            context.beginPath();
            context.arc((col + 0.5) * blipSize, (row + 0.5) * blipSize, blipSize * 0.4, 0, 2 * Math.PI);
            context.fill();
        }
    }
}

function restart() {
    clearInterval(timer);
    timer = null;
    draw();
    if (canvas && settings.active && settings.animationActive && settings.framerate > 0) {
        timer = setInterval(() => {
            shift += settings.colorShiftRate * 20;
            draw();
        }, 1000 / settings.framerate);
    }
}

export function createVisualizer(animationId) {
    if (animationId !== "Lights") return `Unknown animation: ${animationId}`;
    canvas = document.createElement("canvas");
    document.getElementById("blipmapvisualizer").replaceChildren(canvas);
    restart();
    return `Playing ${animationId}`;
}

export function setActive(isActive) {
    settings.active = isActive;
    restart();
    return `Live preview ${isActive ? "enabled" : "stopped"}`;
}

export function setAnimationActive(isAnimationActive) {
    settings.animationActive = isAnimationActive;
    restart();
    return `Animation ${isAnimationActive ? "live" : "paused"}`;
}

export function setFramerate(framerate) {
    settings.framerate = framerate;
    restart();
    return `Framerate: ${framerate}`;
}

export function setColorShiftRate(colorShiftRate) {
    settings.colorShiftRate = colorShiftRate;
    return `Color shift rate: ${colorShiftRate}`;
}

export function setGridSize({ rows, cols }) {
    settings.rows = rows;
    settings.cols = cols;
    draw();
    return `Grid: ${rows} x ${cols}`;
}
